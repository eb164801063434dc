-- The base dictionary bundled with the program; the build turns it into dictionaries.db.
CREATE TABLE dictionaries (number INTEGER PRIMARY KEY, label TEXT NOT NULL);
CREATE TABLE words (id INTEGER PRIMARY KEY AUTOINCREMENT, dictionary INTEGER NOT NULL REFERENCES dictionaries (number), text TEXT NOT NULL, balancing INTEGER NOT NULL DEFAULT 0, image INTEGER NOT NULL DEFAULT 0, hash TEXT, correction TEXT NOT NULL DEFAULT '', definition INTEGER NOT NULL DEFAULT 0, UNIQUE (dictionary, text));
CREATE TABLE images (number INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT NOT NULL, flag TEXT NOT NULL, category INTEGER NOT NULL);
CREATE TABLE definitions (id INTEGER PRIMARY KEY AUTOINCREMENT, text TEXT NOT NULL);
CREATE TABLE relationships (first INTEGER NOT NULL REFERENCES words (id), second INTEGER NOT NULL REFERENCES words (id), balancing INTEGER NOT NULL DEFAULT 1, PRIMARY KEY (first, second));
INSERT INTO dictionaries (number, label) VALUES (1, 'Français'), (2, 'English'), (3, 'Deutsch'), (4, 'Italiano'), (5, 'Español');
INSERT INTO words (dictionary, text, balancing) VALUES
(1, 'le', 1000), (1, 'de', 985), (1, 'un', 970), (1, 'à', 955), (1, 'être', 941), (1, 'et', 927), (1, 'en', 913), (1, 'avoir', 899),
(1, 'que', 886), (1, 'pour', 872), (1, 'dans', 859), (1, 'ce', 846), (1, 'il', 834), (1, 'qui', 821), (1, 'ne', 809), (1, 'sur', 797),
(1, 'se', 785), (1, 'pas', 773), (1, 'plus', 761), (1, 'pouvoir', 750), (1, 'par', 739), (1, 'je', 728), (1, 'avec', 717), (1, 'tout', 706),
(1, 'faire', 695), (1, 'son', 685), (1, 'mettre', 675), (1, 'autre', 664), (1, 'on', 654), (1, 'mais', 645), (1, 'nous', 635), (1, 'comme', 625),
(1, 'ou', 616), (1, 'si', 607), (1, 'leur', 598), (1, 'y', 589), (1, 'dire', 580), (1, 'elle', 571), (1, 'devoir', 563), (1, 'avant', 554),
(1, 'deux', 546), (1, 'même', 538), (1, 'prendre', 530), (1, 'aussi', 522), (1, 'celui', 514), (1, 'donner', 506), (1, 'bien', 498), (1, 'où', 491),
(1, 'fois', 484), (1, 'vous', 476), (1, 'encore', 469), (1, 'nouveau', 462), (1, 'aller', 455), (1, 'cela', 448), (1, 'entre', 442), (1, 'premier', 435),
(1, 'vouloir', 428), (1, 'déjà', 422), (1, 'grand', 416), (1, 'mon', 409), (1, 'me', 403), (1, 'moins', 397), (1, 'aucun', 391), (1, 'lui', 385),
(1, 'temps', 380), (1, 'très', 374), (1, 'savoir', 368), (1, 'falloir', 363), (1, 'voir', 357), (1, 'quelque', 352), (1, 'sans', 347), (1, 'raison', 341),
(1, 'notre', 336), (1, 'dont', 331), (1, 'non', 326), (1, 'an', 321), (1, 'monde', 317), (1, 'jour', 312), (1, 'monsieur', 307), (1, 'demander', 303),
(1, 'alors', 298), (1, 'après', 293), (1, 'trouver', 289), (1, 'personne', 285), (1, 'rendre', 280), (1, 'part', 276), (1, 'dernier', 272), (1, 'venir', 268),
(1, 'pendant', 264), (1, 'passer', 260), (1, 'peu', 256), (1, 'lequel', 252), (1, 'suite', 248), (1, 'bon', 245), (1, 'comprendre', 241), (1, 'depuis', 237),
(1, 'point', 234), (1, 'ainsi', 230), (1, 'heure', 227), (1, 'rester', 223), (1, 'la', 220), (1, 'les', 217), (1, 'des', 214), (1, 'une', 210),
(1, 'du', 207), (1, 'au', 204), (1, 'aux', 201), (1, 'ces', 198), (1, 'sa', 195), (1, 'ses', 192), (1, 'ma', 189), (1, 'mes', 186),
(1, 'ta', 184), (1, 'tes', 181), (1, 'tu', 178), (1, 'ils', 175), (1, 'elles', 173), (1, 'est', 170), (1, 'sont', 168), (1, 'suis', 165),
(1, 'es', 163), (1, 'sommes', 160), (1, 'êtes', 158), (1, 'ai', 155), (1, 'as', 153), (1, 'a', 151), (1, 'avons', 148), (1, 'avez', 146),
(1, 'ont', 144), (1, 'vais', 142), (1, 'vas', 140), (1, 'va', 138), (1, 'allons', 136), (1, 'allez', 133), (1, 'vont', 131), (1, 'fais', 129),
(1, 'fait', 128), (1, 'faisons', 126), (1, 'faites', 124), (1, 'font', 122), (1, 'peux', 120), (1, 'peut', 118), (1, 'veux', 116), (1, 'veut', 115),
(1, 'sais', 113), (1, 'sait', 111), (1, 'dois', 110), (1, 'doit', 108), (1, 'vois', 106), (1, 'voit', 105), (1, 'viens', 103), (1, 'vient', 102),
(1, 'prends', 100), (1, 'prend', 99), (1, 'mange', 97), (1, 'manges', 96), (1, 'mangent', 94), (1, 'mangeons', 93), (1, 'mangez', 91), (1, 'parle', 90),
(1, 'parles', 89), (1, 'parlent', 87), (1, 'joue', 86), (1, 'joues', 85), (1, 'jouent', 83), (1, 'aime', 82), (1, 'aimes', 81), (1, 'aiment', 80),
(1, 'chose', 78), (1, 'homme', 77), (1, 'femme', 76), (1, 'enfant', 75), (1, 'fille', 74), (1, 'garçon', 73), (1, 'père', 72), (1, 'mère', 71),
(1, 'frère', 69), (1, 'sœur', 68), (1, 'ami', 67), (1, 'amie', 66), (1, 'famille', 65), (1, 'maison', 64), (1, 'chat', 63), (1, 'chien', 62),
(1, 'pomme', 61), (1, 'eau', 61), (1, 'pain', 60), (1, 'école', 59), (1, 'voiture', 58), (1, 'livre', 57), (1, 'table', 56), (1, 'porte', 55),
(1, 'fenêtre', 54), (1, 'soleil', 54), (1, 'lune', 53), (1, 'arbre', 52), (1, 'fleur', 51), (1, 'mer', 50), (1, 'ville', 50), (1, 'rue', 49),
(1, 'main', 48), (1, 'tête', 47), (1, 'œil', 47), (1, 'yeux', 46), (1, 'bouche', 45), (1, 'nez', 45), (1, 'cœur', 44), (1, 'travail', 43),
(1, 'argent', 43), (1, 'question', 42), (1, 'réponse', 41), (1, 'merci', 41), (1, 'bonjour', 40), (1, 'bonsoir', 39), (1, 'salut', 39), (1, 'oui', 38),
(1, 'revoir', 38), (1, 'beaucoup', 37), (1, 'petit', 37), (1, 'petite', 36), (1, 'bonne', 35), (1, 'grande', 35), (1, 'beau', 34), (1, 'belle', 34),
(1, 'joli', 33), (1, 'jolie', 33), (1, 'content', 32), (1, 'contente', 32), (1, 'triste', 31), (1, 'rouge', 31), (1, 'bleu', 30), (1, 'vert', 30),
(1, 'jaune', 30), (1, 'noir', 29), (1, 'blanc', 29), (1, 'chaud', 28), (1, 'froid', 28), (1, 'journée', 27), (1, 'nuit', 27), (1, 'matin', 26),
(1, 'soir', 26), (1, 'semaine', 26), (1, 'mois', 25), (1, 'année', 25), (1, 'aujourd''hui', 25), (1, 'demain', 24), (1, 'hier', 24), (1, 'toujours', 23),
(1, 'jamais', 23), (1, 'souvent', 23), (1, 'maintenant', 22), (1, 'ici', 22), (1, 'là', 22), (1, 'vite', 21), (1, 'lentement', 21), (1, 'manger', 21),
(1, 'boire', 20), (1, 'dormir', 20), (1, 'jouer', 20), (1, 'parler', 19), (1, 'lire', 19), (1, 'écrire', 19), (1, 'écouter', 19), (1, 'regarder', 18),
(1, 'chanter', 18), (1, 'danser', 18), (1, 'marcher', 17), (1, 'courir', 17), (1, 'aimer', 17), (1, 'aider', 17), (1, 'penser', 16), (1, 'chercher', 16),
(1, 'porter', 16), (1, 'laver', 16), (1, 'finir', 15), (1, 'partir', 15), (1, 'sortir', 15), (1, 'entrer', 15), (1, 'ouvrir', 14), (1, 'fermer', 14),
(1, 'acheter', 14), (1, 'vendre', 14), (1, 'payer', 14), (1, 'attendre', 13), (1, 'répondre', 13), (1, 'apprendre', 13), (1, 'connaître', 13), (1, 'croire', 13),
(1, 'sentir', 12), (1, 'vivre', 12), (1, 'mourir', 12), (1, 'naître', 12), (1, 'rire', 12), (1, 'pleurer', 11), (1, 'tomber', 11), (1, 'monter', 11),
(1, 'descendre', 11), (1, 'arriver', 11), (1, 'commencer', 11), (1, 'continuer', 10), (1, 'arrêter', 10), (1, 'jeu', 10), (1, 'lit', 10), (1, 'chaise', 10),
(1, 'bureau', 10), (1, 'cuisine', 9), (1, 'chambre', 9), (1, 'salle', 9), (1, 'jardin', 9), (1, 'fruit', 9), (1, 'légume', 9), (1, 'lait', 9),
(1, 'fromage', 8), (1, 'viande', 8), (1, 'poisson', 8), (1, 'poulet', 8), (1, 'riz', 8), (1, 'pâtes', 8), (1, 'gâteau', 8), (1, 'chocolat', 8),
(1, 'sucre', 7), (1, 'sel', 7), (1, 'café', 7), (1, 'thé', 7), (1, 'jus', 7), (1, 'orange', 7), (1, 'banane', 7), (1, 'fraise', 7),
(1, 'tomate', 7), (1, 'carotte', 6), (1, 'soupe', 6), (1, 'oeuf', 6), (1, 'beurre', 6), (1, 'confiture', 6), (1, 'docteur', 6), (1, 'maître', 6),
(1, 'maîtresse', 6), (1, 'élève', 6), (1, 'classe', 6), (1, 'cahier', 5), (1, 'crayon', 5), (1, 'stylo', 5), (1, 'papier', 5), (1, 'gomme', 5),
(1, 'règle', 5), (1, 'cartable', 5), (1, 'sac', 5), (1, 'vélo', 5), (1, 'bus', 5), (1, 'train', 5), (1, 'avion', 5), (1, 'bateau', 4),
(1, 'chemin', 4), (1, 'pays', 4), (1, 'terre', 4), (1, 'ciel', 4), (1, 'nuage', 4), (1, 'pluie', 4), (1, 'neige', 4), (1, 'vent', 4),
(1, 'été', 4), (1, 'hiver', 4), (1, 'printemps', 4), (1, 'automne', 4), (1, 'chapeau', 4), (1, 'manteau', 4), (1, 'robe', 3), (1, 'pantalon', 3),
(1, 'chemise', 3), (1, 'chaussure', 3), (1, 'chaussette', 3), (1, 'pull', 3), (1, 'jupe', 3), (1, 'lunettes', 3), (1, 'téléphone', 3), (1, 'ordinateur', 3),
(1, 'télévision', 3), (1, 'radio', 3), (1, 'musique', 3), (1, 'chanson', 3), (1, 'film', 3), (1, 'photo', 3), (1, 'image', 3), (1, 'dessin', 3),
(1, 'couleur', 3), (1, 'nombre', 2), (1, 'mot', 2), (1, 'phrase', 2), (1, 'lettre', 2), (1, 'histoire', 2), (1, 'conte', 2), (1, 'prénom', 2),
(1, 'nom', 2), (1, 'âge', 2), (1, 'anniversaire', 2), (1, 'fête', 2), (1, 'cadeau', 2), (1, 'vacances', 2), (1, 'plage', 2), (1, 'montagne', 2),
(1, 'forêt', 2), (1, 'rivière', 2), (1, 'lac', 2), (1, 'champ', 2), (1, 'ferme', 2), (1, 'vache', 2), (1, 'cheval', 2), (1, 'cochon', 2),
(1, 'mouton', 2), (1, 'lapin', 2), (1, 'oiseau', 2), (1, 'poule', 2), (1, 'canard', 1), (1, 'souris', 1), (1, 'lion', 1), (1, 'tigre', 1),
(1, 'éléphant', 1), (1, 'singe', 1), (1, 'ours', 1), (1, 'loup', 1), (1, 'renard', 1), (1, 'serpent', 1), (1, 'papillon', 1), (1, 'abeille', 1),
(1, 'fourmi', 1), (1, 'araignée', 1), (1, 'rose', 1), (1, 'herbe', 1), (1, 'feuille', 1);
INSERT INTO words (dictionary, text, balancing) VALUES
(2, 'the', 1000), (2, 'be', 985), (2, 'to', 970), (2, 'of', 955), (2, 'and', 941), (2, 'a', 927), (2, 'in', 913), (2, 'that', 899),
(2, 'have', 886), (2, 'I', 872), (2, 'it', 859), (2, 'for', 846), (2, 'not', 834), (2, 'on', 821), (2, 'with', 809), (2, 'he', 797),
(2, 'as', 785), (2, 'you', 773), (2, 'do', 761), (2, 'at', 750), (2, 'this', 739), (2, 'but', 728), (2, 'his', 717), (2, 'by', 706),
(2, 'from', 695), (2, 'they', 685), (2, 'we', 675), (2, 'say', 664), (2, 'her', 654), (2, 'she', 645), (2, 'or', 635), (2, 'an', 625),
(2, 'will', 616), (2, 'my', 607), (2, 'one', 598), (2, 'all', 589), (2, 'would', 580), (2, 'there', 571), (2, 'their', 563), (2, 'what', 554),
(2, 'so', 546), (2, 'up', 538), (2, 'out', 530), (2, 'if', 522), (2, 'about', 514), (2, 'who', 506), (2, 'get', 498), (2, 'which', 491),
(2, 'go', 484), (2, 'me', 476), (2, 'when', 469), (2, 'make', 462), (2, 'can', 455), (2, 'like', 448), (2, 'time', 442), (2, 'no', 435),
(2, 'just', 428), (2, 'him', 422), (2, 'know', 416), (2, 'take', 409), (2, 'people', 403), (2, 'into', 397), (2, 'year', 391), (2, 'your', 385),
(2, 'good', 380), (2, 'some', 374), (2, 'could', 368), (2, 'them', 363), (2, 'see', 357), (2, 'other', 352), (2, 'than', 347), (2, 'then', 341),
(2, 'now', 336), (2, 'look', 331), (2, 'only', 326), (2, 'come', 321), (2, 'its', 317), (2, 'over', 312), (2, 'think', 307), (2, 'also', 303),
(2, 'back', 298), (2, 'after', 293), (2, 'use', 289), (2, 'two', 285), (2, 'how', 280), (2, 'our', 276), (2, 'work', 272), (2, 'first', 268),
(2, 'well', 264), (2, 'way', 260), (2, 'even', 256), (2, 'new', 252), (2, 'want', 248), (2, 'because', 245), (2, 'any', 241), (2, 'these', 237),
(2, 'give', 234), (2, 'day', 230), (2, 'most', 227), (2, 'us', 223), (2, 'is', 220), (2, 'was', 217), (2, 'are', 214), (2, 'were', 210),
(2, 'been', 207), (2, 'has', 204), (2, 'had', 201), (2, 'did', 198), (2, 'said', 195), (2, 'went', 192), (2, 'made', 189), (2, 'am', 186),
(2, 'house', 184), (2, 'cat', 181), (2, 'dog', 178), (2, 'apple', 175), (2, 'water', 173), (2, 'bread', 170), (2, 'school', 168), (2, 'car', 165),
(2, 'book', 163), (2, 'table', 160), (2, 'door', 158), (2, 'window', 155), (2, 'sun', 153), (2, 'moon', 151), (2, 'tree', 148), (2, 'flower', 146),
(2, 'sea', 144), (2, 'city', 142), (2, 'street', 140), (2, 'friend', 138), (2, 'family', 136), (2, 'mother', 133), (2, 'father', 131), (2, 'brother', 129),
(2, 'sister', 128), (2, 'child', 126), (2, 'children', 124), (2, 'girl', 122), (2, 'boy', 120), (2, 'man', 118), (2, 'woman', 116), (2, 'hand', 115),
(2, 'head', 113), (2, 'eye', 111), (2, 'eyes', 110), (2, 'mouth', 108), (2, 'nose', 106), (2, 'heart', 105), (2, 'money', 103), (2, 'question', 102),
(2, 'answer', 100), (2, 'thank', 99), (2, 'thanks', 97), (2, 'hello', 96), (2, 'yes', 94), (2, 'please', 93), (2, 'sorry', 91), (2, 'happy', 90),
(2, 'sad', 89), (2, 'red', 87), (2, 'blue', 86), (2, 'green', 85), (2, 'yellow', 83), (2, 'black', 82), (2, 'white', 81), (2, 'hot', 80),
(2, 'cold', 78), (2, 'big', 77), (2, 'small', 76), (2, 'little', 75), (2, 'beautiful', 74), (2, 'eat', 73), (2, 'drink', 72), (2, 'sleep', 71),
(2, 'play', 69), (2, 'read', 68), (2, 'write', 67), (2, 'speak', 66), (2, 'walk', 65), (2, 'run', 64), (2, 'love', 63), (2, 'help', 62),
(2, 'need', 61), (2, 'feel', 61), (2, 'try', 60), (2, 'leave', 59), (2, 'call', 58), (2, 'ask', 57), (2, 'keep', 56), (2, 'let', 55),
(2, 'begin', 54), (2, 'seem', 54), (2, 'show', 53), (2, 'hear', 52), (2, 'turn', 51), (2, 'start', 50), (2, 'might', 50), (2, 'must', 49),
(2, 'should', 48), (2, 'may', 47), (2, 'very', 47), (2, 'much', 46), (2, 'many', 45), (2, 'more', 45), (2, 'here', 44), (2, 'where', 43),
(2, 'why', 43), (2, 'again', 42), (2, 'never', 41), (2, 'always', 41), (2, 'often', 40), (2, 'today', 39), (2, 'tomorrow', 39), (2, 'yesterday', 38),
(2, 'night', 38), (2, 'morning', 37), (2, 'evening', 37), (2, 'week', 36), (2, 'month', 35), (2, 'life', 35), (2, 'world', 34), (2, 'part', 34),
(2, 'place', 33), (2, 'case', 33), (2, 'company', 32), (2, 'system', 32), (2, 'program', 31), (2, 'number', 31), (2, 'group', 30), (2, 'problem', 30),
(2, 'fact', 30), (2, 'point', 29), (2, 'home', 29), (2, 'room', 28), (2, 'area', 28), (2, 'story', 27), (2, 'word', 27), (2, 'business', 26),
(2, 'issue', 26), (2, 'side', 26), (2, 'kind', 25), (2, 'job', 25), (2, 'lot', 25), (2, 'right', 24), (2, 'study', 24), (2, 'game', 23),
(2, 'name', 23), (2, 'fruit', 23), (2, 'food', 22), (2, 'milk', 22), (2, 'tea', 22), (2, 'coffee', 21), (2, 'juice', 21), (2, 'egg', 21),
(2, 'cheese', 20), (2, 'meat', 20), (2, 'fish', 20), (2, 'chicken', 19), (2, 'rice', 19), (2, 'cake', 19), (2, 'chocolate', 19), (2, 'sugar', 18),
(2, 'salt', 18), (2, 'orange', 18), (2, 'banana', 17), (2, 'strawberry', 17), (2, 'tomato', 17), (2, 'carrot', 17), (2, 'soup', 16), (2, 'butter', 16),
(2, 'doctor', 16), (2, 'teacher', 16), (2, 'pupil', 15), (2, 'class', 15), (2, 'pen', 15), (2, 'pencil', 15), (2, 'paper', 14), (2, 'bag', 14),
(2, 'bike', 14), (2, 'bus', 14), (2, 'train', 14), (2, 'plane', 13), (2, 'boat', 13), (2, 'road', 13), (2, 'country', 13), (2, 'earth', 13),
(2, 'sky', 12), (2, 'cloud', 12), (2, 'rain', 12), (2, 'snow', 12), (2, 'wind', 12), (2, 'summer', 11), (2, 'winter', 11), (2, 'spring', 11),
(2, 'autumn', 11), (2, 'hat', 11), (2, 'coat', 11), (2, 'dress', 10), (2, 'shirt', 10), (2, 'shoe', 10), (2, 'shoes', 10), (2, 'sock', 10),
(2, 'phone', 10), (2, 'computer', 9), (2, 'television', 9), (2, 'radio', 9), (2, 'music', 9), (2, 'song', 9), (2, 'film', 9), (2, 'photo', 9),
(2, 'picture', 8), (2, 'drawing', 8), (2, 'colour', 8), (2, 'letter', 8), (2, 'sentence', 8), (2, 'birthday', 8), (2, 'party', 8), (2, 'present', 8),
(2, 'holiday', 7), (2, 'beach', 7), (2, 'mountain', 7), (2, 'forest', 7), (2, 'river', 7), (2, 'lake', 7), (2, 'field', 7), (2, 'farm', 7),
(2, 'cow', 7), (2, 'horse', 6), (2, 'pig', 6), (2, 'sheep', 6), (2, 'rabbit', 6), (2, 'bird', 6), (2, 'hen', 6), (2, 'duck', 6),
(2, 'mouse', 6), (2, 'lion', 6), (2, 'tiger', 6), (2, 'elephant', 5), (2, 'monkey', 5), (2, 'bear', 5), (2, 'wolf', 5), (2, 'fox', 5),
(2, 'snake', 5), (2, 'butterfly', 5), (2, 'bee', 5), (2, 'ant', 5), (2, 'spider', 5), (2, 'rose', 5), (2, 'grass', 5), (2, 'leaf', 4),
(2, 'kitchen', 4), (2, 'bedroom', 4), (2, 'garden', 4), (2, 'chair', 4), (2, 'desk', 4), (2, 'bed', 4), (2, 'goes', 4), (2, 'going', 4),
(2, 'done', 4), (2, 'got', 4), (2, 'gave', 4), (2, 'took', 4), (2, 'came', 4), (2, 'saw', 4), (2, 'knew', 3), (2, 'thought', 3),
(2, 'told', 3), (2, 'found', 3), (2, 'used', 3), (2, 'worked', 3), (2, 'called', 3), (2, 'tried', 3), (2, 'asked', 3), (2, 'needed', 3),
(2, 'felt', 3), (2, 'became', 3), (2, 'left', 3), (2, 'put', 3), (2, 'meant', 3), (2, 'kept', 3), (2, 'began', 3), (2, 'seemed', 3),
(2, 'helped', 3), (2, 'talked', 2), (2, 'turned', 2), (2, 'started', 2), (2, 'showed', 2), (2, 'heard', 2), (2, 'played', 2), (2, 'ran', 2),
(2, 'moved', 2), (2, 'lived', 2), (2, 'believed', 2), (2, 'brought', 2), (2, 'happened', 2), (2, 'wrote', 2), (2, 'provided', 2), (2, 'sat', 2),
(2, 'stood', 2), (2, 'lost', 2), (2, 'paid', 2), (2, 'met', 2);
INSERT INTO words (dictionary, text, balancing) VALUES
(3, 'der', 1000), (3, 'die', 985), (3, 'das', 970), (3, 'und', 955), (3, 'sein', 941), (3, 'in', 927), (3, 'ein', 913), (3, 'zu', 899),
(3, 'haben', 886), (3, 'ich', 872), (3, 'werden', 859), (3, 'sie', 846), (3, 'von', 834), (3, 'nicht', 821), (3, 'mit', 809), (3, 'es', 797),
(3, 'sich', 785), (3, 'auch', 773), (3, 'auf', 761), (3, 'für', 750), (3, 'an', 739), (3, 'er', 728), (3, 'so', 717), (3, 'dass', 706),
(3, 'können', 695), (3, 'als', 685), (3, 'ihr', 675), (3, 'ja', 664), (3, 'wie', 654), (3, 'bei', 645), (3, 'oder', 635), (3, 'wir', 625),
(3, 'aber', 616), (3, 'dann', 607), (3, 'man', 598), (3, 'da', 589), (3, 'Haus', 580), (3, 'Hund', 571), (3, 'Katze', 563), (3, 'Wasser', 554),
(3, 'Brot', 546), (3, 'Straße', 538), (3, 'groß', 530), (3, 'klein', 522), (3, 'danke', 514), (3, 'bitte', 506), (3, 'gut', 498), (3, 'Schule', 491),
(3, 'Apfel', 484), (3, 'Mutter', 476), (3, 'Vater', 469), (3, 'Freund', 462);
INSERT INTO words (dictionary, text, balancing) VALUES
(4, 'di', 1000), (4, 'e', 985), (4, 'il', 970), (4, 'che', 955), (4, 'la', 941), (4, 'essere', 927), (4, 'un', 913), (4, 'a', 899),
(4, 'avere', 886), (4, 'per', 872), (4, 'in', 859), (4, 'non', 846), (4, 'una', 834), (4, 'io', 821), (4, 'mi', 809), (4, 'si', 797),
(4, 'lo', 785), (4, 'ma', 773), (4, 'ti', 761), (4, 'con', 750), (4, 'ci', 739), (4, 'del', 728), (4, 'questo', 717), (4, 'lui', 706),
(4, 'come', 695), (4, 'bene', 685), (4, 'sono', 675), (4, 'casa', 664), (4, 'cane', 654), (4, 'gatto', 645), (4, 'acqua', 635), (4, 'pane', 625),
(4, 'grazie', 616), (4, 'ciao', 607), (4, 'buongiorno', 598), (4, 'sì', 589), (4, 'no', 580), (4, 'scuola', 571), (4, 'amico', 563), (4, 'mangiare', 554),
(4, 'bello', 546), (4, 'madre', 538), (4, 'padre', 530), (4, 'mela', 522);
INSERT INTO words (dictionary, text, balancing) VALUES
(5, 'de', 1000), (5, 'la', 985), (5, 'que', 970), (5, 'el', 955), (5, 'en', 941), (5, 'y', 927), (5, 'a', 913), (5, 'los', 899),
(5, 'se', 886), (5, 'del', 872), (5, 'las', 859), (5, 'un', 846), (5, 'por', 834), (5, 'con', 821), (5, 'no', 809), (5, 'una', 797),
(5, 'su', 785), (5, 'para', 773), (5, 'es', 761), (5, 'al', 750), (5, 'lo', 739), (5, 'como', 728), (5, 'más', 717), (5, 'pero', 706),
(5, 'sus', 695), (5, 'le', 685), (5, 'ya', 675), (5, 'o', 664), (5, 'este', 654), (5, 'sí', 645), (5, 'casa', 635), (5, 'perro', 625),
(5, 'gato', 616), (5, 'agua', 607), (5, 'pan', 598), (5, 'gracias', 589), (5, 'hola', 580), (5, 'escuela', 571), (5, 'amigo', 563), (5, 'comer', 554),
(5, 'bueno', 546), (5, 'madre', 538), (5, 'padre', 530), (5, 'manzana', 522);
INSERT INTO images (number, name, flag, category) VALUES (1, 'maison', 'B', 1), (2, 'chat', 'B', 1), (3, 'chien', 'B', 1), (4, 'pomme', 'B', 1), (5, 'house', 'B', 1), (6, 'cat', 'B', 1), (7, 'dog', 'B', 1), (8, 'apple', 'B', 1);
UPDATE words SET image = 1 WHERE dictionary = 1 AND text = 'maison';
UPDATE words SET image = 2 WHERE dictionary = 1 AND text = 'chat';
UPDATE words SET image = 3 WHERE dictionary = 1 AND text = 'chien';
UPDATE words SET image = 4 WHERE dictionary = 1 AND text = 'pomme';
UPDATE words SET image = 5 WHERE dictionary = 2 AND text = 'house';
UPDATE words SET image = 6 WHERE dictionary = 2 AND text = 'cat';
UPDATE words SET image = 7 WHERE dictionary = 2 AND text = 'dog';
UPDATE words SET image = 8 WHERE dictionary = 2 AND text = 'apple';
INSERT INTO definitions (id, text) VALUES (1, 'Bâtiment où l''on habite.'), (2, 'Petit animal domestique qui miaule.'), (3, 'Fruit rond du pommier.'), (4, 'A building where people live.'), (5, 'A small pet animal that says miaow.'), (6, 'The round fruit of the apple tree.');
UPDATE words SET definition = 1 WHERE dictionary = 1 AND text = 'maison';
UPDATE words SET definition = 2 WHERE dictionary = 1 AND text = 'chat';
UPDATE words SET definition = 3 WHERE dictionary = 1 AND text = 'pomme';
UPDATE words SET definition = 4 WHERE dictionary = 2 AND text = 'house';
UPDATE words SET definition = 5 WHERE dictionary = 2 AND text = 'cat';
UPDATE words SET definition = 6 WHERE dictionary = 2 AND text = 'apple';
CREATE TEMP TABLE pairs (dictionary INTEGER, first TEXT, second TEXT, balancing INTEGER);
INSERT INTO pairs VALUES
(1, 'je', 'suis', 12), (1, 'je', 'vais', 10), (1, 'je', 'mange', 8), (1, 'je', 'veux', 7), (1, 'je', 'peux', 6),
(1, 'tu', 'es', 10), (1, 'tu', 'vas', 8), (1, 'tu', 'veux', 6), (1, 'il', 'est', 12), (1, 'il', 'a', 10),
(1, 'il', 'va', 8), (1, 'nous', 'sommes', 8), (1, 'nous', 'allons', 7), (1, 'merci', 'beaucoup', 15), (1, 'bonne', 'journée', 10),
(1, 'le', 'chat', 6), (1, 'le', 'chien', 5), (1, 'la', 'maison', 6), (1, 'une', 'pomme', 5), (1, 'au', 'revoir', 12),
(2, 'I', 'am', 12), (2, 'I', 'have', 10), (2, 'I', 'want', 8), (2, 'you', 'are', 12), (2, 'you', 'can', 8),
(2, 'thank', 'you', 15), (2, 'good', 'morning', 10), (2, 'good', 'night', 8), (2, 'the', 'house', 6), (2, 'the', 'cat', 5),
(2, 'it', 'is', 12), (2, 'how', 'are', 8), (2, 'to', 'be', 10), (2, 'to', 'go', 8);
INSERT INTO relationships (first, second, balancing)
  SELECT a.id, b.id, p.balancing FROM pairs p
  JOIN words a ON a.dictionary = p.dictionary AND a.text = p.first
  JOIN words b ON b.dictionary = p.dictionary AND b.text = p.second;
